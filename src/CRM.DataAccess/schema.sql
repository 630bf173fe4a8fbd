-- CRM schema (PostgreSQL): tables, read-model views and seed rows. Load once into an empty database.

CREATE TABLE role (id bigserial PRIMARY KEY, role_name text NOT NULL, active boolean NOT NULL DEFAULT true, is_manager boolean NOT NULL DEFAULT false);

CREATE TABLE users (
    id bigserial PRIMARY KEY,
    role_id bigint,
    is_admin boolean NOT NULL DEFAULT false,
    is_super_user boolean NOT NULL DEFAULT false,
    active boolean NOT NULL DEFAULT true,
    deleted boolean NOT NULL DEFAULT false,
    created_by bigint,
    modified_user_id bigint,
    date_entered timestamp,
    date_modified timestamp,
    pwd_last_changed timestamp,
    user_hash text NOT NULL,
    user_name text NOT NULL UNIQUE,
    primary_email text,
    sur_name text,
    name text,
    title text,
    fax text,
    department text,
    other_email text,
    phone_office text,
    phone_mobile text,
    phone_home text,
    phone_secondary text,
    crm_extension text,
    address_street text,
    address_country text,
    address_city text,
    address_postalcode text,
    address_state text,
    image text
);

CREATE TABLE contact_status (id bigserial PRIMARY KEY, name text);

CREATE TABLE lead_source (id bigserial PRIMARY KEY, name text);

CREATE TABLE salutation (id bigserial PRIMARY KEY, name text);

CREATE TABLE organization_industry (id bigserial PRIMARY KEY, name text);

CREATE TABLE organization_rating (id bigserial PRIMARY KEY, name text);

CREATE TABLE organization_type (id bigserial PRIMARY KEY, name text);

CREATE TABLE product_usage_unit (id bigserial PRIMARY KEY, name text);

CREATE TABLE quote_stage (id bigserial PRIMARY KEY, name text);

CREATE TABLE invoice_status (id bigserial PRIMARY KEY, status_name text);

CREATE TABLE product_manufacturer (id bigserial PRIMARY KEY, name text, website text, primary_email text);

CREATE TABLE loyalty (
    id bigserial PRIMARY KEY,
    date_created timestamp,
    date_modified timestamp,
    name text,
    description text,
    assign_to_id bigint,
    assign_to_name text,
    points_to_award double precision,
    exchange_rate double precision
);

CREATE TABLE email_template (id bigserial PRIMARY KEY, template_name text, subject text, description text, message text);

CREATE TABLE terms_and_conditions (id bigserial PRIMARY KEY, date_created timestamp, name text, description text);

CREATE TABLE description_details (id bigserial PRIMARY KEY, date_created timestamp, description_name text, description text);

CREATE TABLE delivery_note (id bigserial PRIMARY KEY, date_created timestamp);

CREATE TABLE delivery_note_detail (id bigserial PRIMARY KEY, delivery_note_id bigint NOT NULL REFERENCES delivery_note, product_name text, product_description text, quantity text);

CREATE TABLE organization (
    id bigserial PRIMARY KEY,
    created_by bigint,
    date_entered timestamp,
    date_modified timestamp,
    member_of_org_id bigint REFERENCES organization ON DELETE SET NULL,
    assign_to bigint,
    organization_name text,
    company_website text,
    contact_number text,
    ticker_symbol text,
    fax text,
    phone_secondary text,
    employee text,
    primary_email text,
    secondary_email text,
    ownership text,
    industry_id bigint REFERENCES organization_industry,
    rating_id bigint REFERENCES organization_rating,
    type_id bigint REFERENCES organization_type,
    company_registration_number text,
    office_address text,
    home_address text,
    office_po_box text,
    home_po_box text,
    office_city text,
    home_city text,
    office_state text,
    home_state text,
    office_postal_code text,
    home_postal_code text,
    office_country text,
    home_country text
);

CREATE TABLE contact (
    id bigserial PRIMARY KEY,
    organization_id bigint REFERENCES organization,
    assigned_user_id bigint,
    loyalty_id bigint REFERENCES loyalty,
    points double precision,
    date_modified timestamp,
    salutation_id bigint REFERENCES salutation,
    sur_name text,
    name text,
    phone_office text,
    phone_mobile text,
    lead_source_id bigint REFERENCES lead_source,
    phone_home text,
    designation text,
    phone_secondary text,
    department text,
    fax text,
    primary_email text,
    date_of_birth timestamp,
    status_id bigint REFERENCES contact_status,
    loyalty_starter_id bigint REFERENCES loyalty,
    loyalty_name text,
    date_entered timestamp,
    support_start_date timestamp,
    support_end_date timestamp,
    office_street text,
    home_street text,
    office_po_box text,
    home_po_box text,
    office_city text,
    home_city text,
    office_state text,
    home_state text,
    office_zip text,
    home_zip text,
    office_country text,
    home_country text,
    status_final_step text,
    status_note text
);

CREATE TABLE appointment (id bigserial PRIMARY KEY, contact_id bigint NOT NULL UNIQUE REFERENCES contact ON DELETE CASCADE, appointment1 boolean, no_reason text);

CREATE TABLE quotation_issues (
    id bigserial PRIMARY KEY,
    contact_id bigint NOT NULL UNIQUE REFERENCES contact ON DELETE CASCADE,
    quotation_issue boolean,
    is_pending boolean,
    is_rejected boolean,
    rejected_reason text,
    is_call_back boolean,
    is_appointment boolean
);

CREATE TABLE deposit_collections (
    id bigserial PRIMARY KEY,
    contact_id bigint NOT NULL UNIQUE REFERENCES contact ON DELETE CASCADE,
    deposit_collected boolean,
    no_reason text,
    amount double precision,
    deposit_invoice_issue boolean,
    no_deposit_invoice_issue_reason text
);

CREATE TABLE process_orders (
    id bigserial PRIMARY KEY,
    contact_id bigint NOT NULL UNIQUE REFERENCES contact ON DELETE CASCADE,
    is_pending boolean,
    pending_date timestamp,
    is_completed boolean,
    full_invoice_issue boolean
);

CREATE TABLE payment_collections (id bigserial PRIMARY KEY, contact_id bigint NOT NULL UNIQUE REFERENCES contact ON DELETE CASCADE, payment_collection boolean, no_reason text, is_close_case boolean);

CREATE TABLE product (
    id bigserial PRIMARY KEY,
    date_entered timestamp,
    date_modified timestamp,
    product_name text,
    product_active boolean,
    serial_no text,
    sales_start_date timestamp,
    manufacturer_id bigint REFERENCES product_manufacturer,
    product_category text,
    support_start_date timestamp,
    sales_end_date timestamp,
    support_expiry_date timestamp,
    website text,
    unit_price double precision,
    commission_rate double precision,
    gst_percent double precision,
    sales_percent double precision,
    service_percent double precision,
    usage_unit_id bigint REFERENCES product_usage_unit,
    qty_out_stock double precision,
    qty_in_stock double precision,
    balance double precision,
    reorder_level double precision,
    assign_to bigint,
    qty_in_demand double precision,
    description text,
    image text
);

CREATE TABLE item (id bigserial PRIMARY KEY, date_created timestamp, date_modified timestamp, total_price double precision);

CREATE TABLE item_detail (
    id bigserial PRIMARY KEY,
    item_id bigint NOT NULL REFERENCES item ON DELETE CASCADE,
    product_id bigint REFERENCES product,
    quantity double precision,
    price double precision,
    unit_price double precision,
    discount_percent double precision,
    discount_price double precision,
    gst double precision
);

CREATE TABLE quote (
    id bigserial PRIMARY KEY,
    date_entered timestamp,
    date_modified timestamp,
    organization_id bigint REFERENCES organization,
    assigned_to bigint,
    item_id bigint REFERENCES item,
    subject text,
    contact_id bigint REFERENCES contact,
    quote_stage_id bigint REFERENCES quote_stage,
    valid_until timestamp,
    office_address text,
    home_address text,
    office_po_box text,
    home_po_box text,
    office_city text,
    home_city text,
    office_state text,
    home_state text,
    office_postal_code text,
    home_postal_code text,
    office_country text,
    home_country text
);

CREATE TABLE invoice (
    id bigserial PRIMARY KEY,
    date_entered timestamp,
    date_modified timestamp,
    organization_id bigint REFERENCES organization,
    assigned_to bigint,
    item_id bigint REFERENCES item,
    invoice_number text,
    customer_no text,
    contact_id bigint REFERENCES contact,
    saved_state boolean,
    invoice_date timestamp,
    due_date timestamp,
    purchase_order text,
    sales_commission double precision,
    status_id bigint REFERENCES invoice_status,
    office_address text,
    home_address text,
    office_po_box text,
    home_po_box text,
    office_city text,
    home_city text,
    office_state text,
    home_state text,
    office_postal_code text,
    home_postal_code text,
    office_country text,
    home_country text,
    description_id bigint REFERENCES description_details,
    terms_conditions_id bigint REFERENCES terms_and_conditions
);

CREATE VIEW user_detail AS
SELECT u.*, u.id AS userid, r.role_name
FROM users u LEFT JOIN role r ON r.id = u.role_id;

CREATE VIEW organization_detail AS
SELECT o.*, o.assign_to AS assign_to_id, m.organization_name AS member_of
FROM organization o LEFT JOIN organization m ON m.id = o.member_of_org_id;

CREATE VIEW contact_detail AS
SELECT c.*, c.id AS contact_id, c.organization_id AS orgid, o.organization_name,
    concat_ws(' ', c.sur_name, c.name) AS contact_name,
    c.assigned_user_id AS assign_to_id, u.sur_name || ' ' || u.name AS assign_to,
    a.appointment1 AS appointment, a.no_reason AS no_appointment_reason,
    q.quotation_issue, q.is_pending AS quotation_issue_is_pending, q.is_rejected AS quotation_issue_is_rejected,
    q.is_call_back AS quotation_issue_is_call_back, q.is_appointment AS quotation_issue_is_appointment,
    q.rejected_reason AS quotation_issue_rejected_rreason,
    d.deposit_collected, d.no_reason AS deposit_collected_no_reason, d.amount AS deposit_collected_amount,
    d.deposit_invoice_issue, d.no_deposit_invoice_issue_reason,
    p.is_pending AS process_order_is_pending, p.is_completed AS process_order_is_completed,
    p.pending_date AS process_order_pending_date, p.full_invoice_issue AS process_order_full_invoice_issue,
    pc.payment_collection, pc.no_reason AS payment_collection_no_reason
FROM contact c
LEFT JOIN organization o ON o.id = c.organization_id
LEFT JOIN users u ON u.id = c.assigned_user_id
LEFT JOIN appointment a ON a.contact_id = c.id
LEFT JOIN quotation_issues q ON q.contact_id = c.id
LEFT JOIN deposit_collections d ON d.contact_id = c.id
LEFT JOIN process_orders p ON p.contact_id = c.id
LEFT JOIN payment_collections pc ON pc.contact_id = c.id;

CREATE VIEW product_detail AS
SELECT p.id, p.product_name, p.serial_no, p.image, p.unit_price, p.description, p.gst_percent, p.balance,
    p.date_entered, p.assign_to AS assign_to_id, u.sur_name || ' ' || u.name AS assign_to
FROM product p LEFT JOIN users u ON u.id = p.assign_to;

CREATE VIEW quote_detail AS
SELECT q.*, q.id AS quoteid, q.organization_id AS orgid, o.organization_name,
    concat_ws(' ', c.sur_name, c.name) AS contact_name,
    q.assigned_to AS assign_to_id, u.sur_name || ' ' || u.name AS assign_to
FROM quote q
LEFT JOIN organization o ON o.id = q.organization_id
LEFT JOIN contact c ON c.id = q.contact_id
LEFT JOIN users u ON u.id = q.assigned_to;

CREATE VIEW invoice_detail AS
SELECT i.*, i.id AS invoiceid, i.organization_id AS orgid, o.organization_name,
    concat_ws(' ', c.sur_name, c.name) AS contact_name, c.phone_mobile,
    i.assigned_to AS assign_to_id, u.sur_name || ' ' || u.name AS assign_to
FROM invoice i
LEFT JOIN organization o ON o.id = i.organization_id
LEFT JOIN contact c ON c.id = i.contact_id
LEFT JOIN users u ON u.id = i.assigned_to;

CREATE VIEW item_details AS
SELECT d.id AS item_detail_id, d.item_id, d.product_id, d.quantity, d.price, d.unit_price,
    d.discount_percent, d.discount_price, d.gst AS gst_percent,
    p.product_name, p.description, p.image, p.balance
FROM item_detail d JOIN product p ON p.id = d.product_id;

INSERT INTO role (id, role_name, active, is_manager) VALUES (1, 'Administrator', true, true), (2, 'Sales', true, false);
INSERT INTO users (id, role_id, is_admin, is_super_user, active, deleted, user_name, user_hash, sur_name, name, primary_email, image, created_by, date_entered, date_modified, pwd_last_changed)
VALUES (1, 1, true, true, true, false, 'admin', '100000:9HbmR3IaoM/6uRHUTm2skw==:xPsHrHbHoRP4djYB2YFK8B1UfmCBZDcNB7Nop5AMxmY=',
    'System', 'Administrator', 'admin@crm.local', '~/UserImages/noavatar.png', 1, now(), now(), now());
INSERT INTO contact_status (id, name) VALUES (1, 'Contacted'), (2, 'New'), (3, 'Not interested');
INSERT INTO lead_source (id, name) VALUES (1, 'Website'), (2, 'Referral'), (3, 'Cold call'), (4, 'Trade show');
INSERT INTO salutation (id, name) VALUES (1, 'Mr.'), (2, 'Ms.'), (3, 'Dr.');
INSERT INTO organization_industry (id, name) VALUES (1, 'Technology'), (2, 'Manufacturing'), (3, 'Retail'), (4, 'Finance');
INSERT INTO organization_rating (id, name) VALUES (1, 'Hot'), (2, 'Warm'), (3, 'Cold');
INSERT INTO organization_type (id, name) VALUES (1, 'Customer'), (2, 'Partner'), (3, 'Supplier'), (4, 'Competitor');
INSERT INTO product_usage_unit (id, name) VALUES (1, 'Piece'), (2, 'Box'), (3, 'Kg'), (4, 'Hour');
INSERT INTO product_manufacturer (id, name, website, primary_email) VALUES (1, 'General supplier', '', '');
INSERT INTO quote_stage (id, name) VALUES (1, 'Draft'), (2, 'Delivered'), (3, 'Accepted'), (4, 'Rejected');
INSERT INTO invoice_status (id, status_name) VALUES (1, 'Created'), (2, 'Sent'), (3, 'Paid'), (4, 'Cancelled');
SELECT setval(pg_get_serial_sequence(t, 'id'), n) FROM (VALUES ('role', 2), ('users', 1), ('contact_status', 3), ('lead_source', 4),
    ('salutation', 3), ('organization_industry', 4), ('organization_rating', 3), ('organization_type', 4),
    ('product_usage_unit', 4), ('product_manufacturer', 1), ('quote_stage', 4), ('invoice_status', 4)) s(t, n);
